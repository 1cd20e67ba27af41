using CefSharp;

namespace ZalraNix
{
    /// <summary>
    /// 网页 alert/confirm/prompt 按浏览器默认方式处理
    /// </summary>
    public class JsDialogHandler : IJsDialogHandler
    {
    }

    /// <summary>
    /// 导航与资源请求按浏览器默认方式处理
    /// </summary>
    public class RequestHandler : IRequestHandler
    {
    }

    /// <summary>
    /// 网页上传文件对话框按浏览器默认方式处理
    /// </summary>
    public class UploadFileDialogHandler : IDialogHandler
    {
    }
}
