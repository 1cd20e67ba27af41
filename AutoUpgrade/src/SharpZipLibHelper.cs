using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 解压升级包：HFUpgrade 与 ZalraNix（引用本程序集）共用。password 为 null 时按无密码解压，已有文件被覆盖。
/// </summary>
public static class SharpZipLibHelper
{
  public static void ExtractZipFile(string zipFile, string targetDir, string password)
  {
    new FastZip { Password = password }.ExtractZip(zipFile, targetDir, null);
  }
}
