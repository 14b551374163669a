// 替身（stand-in）：ZALRIREN.Framework.Models 公共模型，取不到，只写插件用到的消息编号。
namespace ZALRIREN.Framework.Models
{
    public static class MessageIds
    {
        /// <summary>
        /// 会话失效（登录过期），宿主应退出到登录画面
        /// </summary>
        public const string ON_SESSION_UNAUTHORIZED = "ON_SESSION_UNAUTHORIZED";
    }
}
