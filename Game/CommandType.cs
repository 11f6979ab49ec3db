/// <summary>命令管理器的执行方式</summary>
public enum CommandType
{
    /// <summary>依次执行</summary>
    Normal = 0,
    /// <summary>等待新手引导的条件</summary>
    Guide = 1
}
