using System;

namespace Model
{
    /// <summary>
    /// 服务器地址等工具
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// 游戏服务器地址（设置 GAME_SERVER，默认本机 5080 端口）
        /// </summary>
        public static string game => (Environment.GetEnvironmentVariable("GAME_SERVER") is string url && url != "" ? url : "http://127.0.0.1:5080").TrimEnd('/');
    }
}
