/*
 * Window subclass adding nothing beyond WindowBase's drag and shutdown handling.
 */
namespace CALSAFEN.Client.UI.UC
{
    using System.Windows;

    public class MUCWindowBase : WindowBase
    {
        public MUCWindowBase()
        {
        }
    }
}
