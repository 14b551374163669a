/*
 * Carry navigation results and raw JSON messages out of the browser wrapper; WebMessage gives
 * those messages a shape for deserializing.
 */
namespace ZALRIREN.Framework.WebBrowser
{
    public class NavigationEventArgs
    {
        public bool IsSuccess { get; set; }
    }

    public class WebMessageEventArgs
    {
        public string Message { get; set; }
    }

    public class WebMessage
    {
        public int code { get; set; }
        public string messahe { get; set; }
        public string data { get; set; }
    }
}
