/*
 * Runs queued commands. In Normal mode AddCommands runs everything queued at once. In Guide mode
 * Update runs one command for each left click, and after each one Run drains the rest if the mode
 * is back to Normal.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// 命令管理器：按顺序执行命令；引导模式下玩家每点一下执行一条，直到有命令切回依次执行
    /// </summary>
    public class CommandManager : MonoBehaviour
    {
        private readonly Queue<Command> commands = new Queue<Command>();
        private CommandType type = CommandType.Normal;
        private float guideSince;

        public void AddCommands(Command[] list)
        {
            foreach (Command command in list)
            {
                commands.Enqueue(command);
            }
            Run();
        }

        public void SetCommandType(CommandType type)
        {
            this.type = type;
            // Time.time stays the same for the whole frame, so a click in the frame that switched
            // to Guide mode is not also taken as the next step.
            guideSince = Time.time;
        }

        /// <summary>
        /// 清空没执行的命令，回到依次执行（退出登录时）
        /// </summary>
        public void ClearCommands()
        {
            commands.Clear();
            type = CommandType.Normal;
        }

        private void Update()
        {
            if (type == CommandType.Guide && Time.time > guideSince && Input.GetMouseButtonDown(0) && commands.Count > 0)
            {
                Command command = commands.Dequeue();
                command.Execute();
                command.bexcute = true;
                Run();
            }
        }

        private void Run()
        {
            // Stops as soon as an executed command sets Guide mode, and leaves the rest queued for
            // clicks.
            while (type == CommandType.Normal && commands.Count > 0)
            {
                Command command = commands.Dequeue();
                command.Execute();
                command.bexcute = true;
            }
        }
    }
}
