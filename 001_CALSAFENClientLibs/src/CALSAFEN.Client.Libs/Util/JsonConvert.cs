using Newtonsoft.Json;

namespace CALSAFEN.Client.Libs.Util
{
    /// <summary>
    /// 종속성 정리를 위한 json 컨버터 정적클래스
    /// </summary>
    public class JsonConvert
    {
        /// <summary>
        /// json 직렬화
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string SerializeObject(object obj)
        {
            // Uses Newtonsoft default settings, so callers need no direct reference to that
            // library.
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// json 역직렬화
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        public static T DeSerializeObject<T>(string jsonData)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jsonData);
        }
    }
}
