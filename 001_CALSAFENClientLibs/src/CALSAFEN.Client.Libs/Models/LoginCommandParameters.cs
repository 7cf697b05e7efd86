/*
 * Carries an ID and PWD string pair as one login command argument.
 */
namespace CALSAFEN.Client.Libs.Models
{
    public class LoginCommandParameters
    {
        public string ID { get; set; }
        public string PWD { get; set; }
    }
}
