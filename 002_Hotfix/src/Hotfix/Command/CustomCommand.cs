/*
 * Wraps an arbitrary Action as a scripted step and runs it on Execute; the null-conditional call
 * makes a step built without an action do nothing instead of throwing.
 */
using System;

/// <summary>
/// 自定义命令
/// </summary>
public class CustomCommand : Command
{
    //自定义内容命令
    public Action custom;
    public CustomCommand()
    {
    }
    public CustomCommand(int id, CommandVarietyType variety, Action custom, bool bexcute = false, bool bcondition = true, bool bfinish = true)
    {
        this.id = id;
        this.variety = variety;
        this.custom = custom;
        this.bexcute = bexcute;
        this.bcondition = bcondition;
        this.bfinish = bfinish;

    }
    public override void Execute()
    {
        custom?.Invoke();
    }
}
