/// <summary>
/// Base for scripted steps: state flags plus an Execute that does nothing unless overridden.
/// </summary>
public class Command
{
    public int id;
    public CommandVarietyType variety;
    public bool bexcute;//是否已经执行
    public bool bcondition;//是否满足条件
    public bool bfinish;//是否结束
    public virtual void Execute()
    {

    }
}
