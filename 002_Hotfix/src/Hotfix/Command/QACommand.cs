/// <summary>
/// A scripted step with an index field for question order; its Execute is empty and the constructor
/// leaves index at zero.
/// </summary>
public class QACommand : Command
{
    public int index;//问答顺序
    public QACommand()
    {

    }
    public QACommand(int id, CommandVarietyType variety, bool bexcute = false, bool bcondition = true, bool bfinish = true)
    {
        this.id = id;
        this.variety = variety;
        this.bexcute = bexcute;
        this.bcondition = bcondition;
        this.bfinish = bfinish;
    }
    public override void Execute()
    {

    }
}
