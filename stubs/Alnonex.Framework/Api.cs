// 替身（stand-in）：Alnonex.Framework 宿主框架的 Api 部分。宿主程序取不到，不重写；
// 这里只有插件调用的成员，以及宿主交给插件的每个接口的一个朴素实现。
using System;

namespace Alnonex.Framework.Api
{
    /// <summary>
    /// 用户上下文
    /// </summary>
    public interface IContext
    {
        string UserToken { get; }

        IMessageContext MessageContext { get; }

        bool VerifyAuthorization();
    }

    /// <summary>
    /// 向宿主发送消息
    /// </summary>
    public interface IMessageContext
    {
        void Send(string message, string messageId);
    }

    public interface ILoggerContext
    {
        ILogger DefaultLogger { get; }

        ILogger Logger { get; }
    }

    public interface ILogger
    {
        void Debug(string message);

        void Error(string message);

        void Error(Exception exception);
    }

    /// <summary>
    /// 登录替身：持有令牌即视为已登录
    /// </summary>
    public class UserContext : IContext
    {
        public UserContext(string userToken)
        {
            UserToken = userToken;
        }

        public string UserToken { get; }

        public IMessageContext MessageContext { get; } = new MessageContext();

        public bool VerifyAuthorization() => !string.IsNullOrEmpty(UserToken);
    }

    /// <summary>
    /// 把发送的消息交给所有监听者
    /// </summary>
    public class MessageContext : IMessageContext
    {
        public event Action<string, string> Received;

        public void Send(string message, string messageId) => Received?.Invoke(message, messageId);
    }

    /// <summary>
    /// 把日志逐行写到控制台
    /// </summary>
    public class LoggerContext : ILoggerContext, ILogger
    {
        public ILogger DefaultLogger => this;

        public ILogger Logger => this;

        public void Debug(string message) => Console.WriteLine("[Debug] " + message);

        public void Error(string message) => Console.WriteLine("[Error] " + message);

        public void Error(Exception exception) => Error(exception.ToString());
    }
}
