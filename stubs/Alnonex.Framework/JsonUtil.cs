// 替身（stand-in）：Alnonex.Framework 的 JSON 工具，交给 Newtonsoft.Json（Nsj）完成。
using Newtonsoft.Json;

namespace Alnonex.Framework.Utility
{
    public static class JsonUtil
    {
        public static string SerializeByNsj(object value) => JsonConvert.SerializeObject(value);

        public static T DeserializeByNsj<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
