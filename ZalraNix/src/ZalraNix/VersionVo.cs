/*
 * Holds the update-check reply: the app version and file names, the download URL, the limit type,
 * and the nested web package record with its id and storage path.
 */
namespace ZalraNix
{
    /// <summary>
    /// 升级检查返回的版本信息
    /// </summary>
    public class VersionVo
    {
        public string Version { get; set; }
        public string AppFileName { get; set; }
        public string UpgradeZipName { get; set; }
        public string DownUrl { get; set; }
        public WebVersionVo WebVersion { get; set; }
        public int LimitType { get; set; }
    }

    /// <summary>
    /// 网页包版本
    /// </summary>
    public class WebVersionVo
    {
        public int Id { get; set; }
        public string OssPath { get; set; }
        public int AppWebId { get; set; }
    }
}
