/// <summary>
/// 命令命令
/// </summary>
public class CommandCommand : Command
{
    //命令类型
    public CommandType type;
    public CommandCommand()
    {

    }
    /// <summary>
    /// Defaults leave the step unexecuted, with its condition met and finished set; UniversalData
    /// passes only id, kind and type.
    /// </summary>
    public CommandCommand(int id, CommandVarietyType variety, CommandType type, bool bexcute = false, bool bcondition = true, bool bfinish = true)
    {
        this.id = id;
        this.variety = variety;
        this.type = type;
        this.bexcute = bexcute;
        this.bcondition = bcondition;
        this.bfinish = bfinish;

    }
    public override void Execute()
    {
        // Hands the stored mode to the shared command manager; the step keeps no other state.
        Hotfix.IO.commandManager.SetCommandType(type);
    }

}
