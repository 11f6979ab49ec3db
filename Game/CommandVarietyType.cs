/// <summary>引导命令的种类（Command.variety）</summary>
public enum CommandVarietyType
{
    /// <summary>
    /// Zero, so a field of this type that is never set reads as Command.
    /// </summary>
    Command = 0,
    /// <summary>打开、关闭界面</summary>
    Panel = 1,
    /// <summary>引导对话</summary>
    Dialog = 2,
    /// <summary>自定义动作</summary>
    Custom = 3
}
