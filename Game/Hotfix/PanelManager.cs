/*
 * Keeps at most one open instance for each PanelType. Opening loads a UI prefab named after the
 * panel class under the GUI root and adds that class as a component; closing destroys the object
 * and forgets it. The class is found by reflection, by matching enum names against the names of
 * MonoBehaviour classes in this assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// 界面管理器：每个界面类型同时只开一个，界面挂在 GUI 下，物体名即界面类名
    /// </summary>
    public class PanelManager : MonoBehaviour
    {
        private readonly Dictionary<PanelType, Info> panels = new Dictionary<PanelType, Info>();

        /// <summary>
        /// 打开界面；已打开则返回已有的
        /// </summary>
        public Info OpenPanel(PanelType type)
        {
            // An entry whose object was destroyed elsewhere counts as closed and is replaced.
            if (panels.TryGetValue(type, out Info info) && info.container != null)
            {
                return info;
            }
            Type panelClass = PanelClass(type);
            GameObject go = Model.IO.assetManager.LoadGameObject(panelClass.Name, false, Model.IO.gui.transform, false, AssetType.UI);
            info = new Info { container = go };
            // Recorded before AddComponent, so the panel's own Awake already sees itself as open.
            panels[type] = info;
            go.AddComponent(panelClass);
            return info;
        }

        public Info OpenPanel(PanelType type, bool cache, object arg = null)
        {
            // cache and arg are ignored; this only forwards.
            return OpenPanel(type);
        }

        /// <summary>
        /// 已打开界面的信息，没有则为 null
        /// </summary>
        public Info GetPanelInfo(PanelType type)
        {
            return IsOpenPanel(type) ? panels[type] : null;
        }

        public bool IsOpenPanel(PanelType type)
        {
            return panels.TryGetValue(type, out Info info) && info.container != null;
        }

        /// <summary>
        /// 关闭并销毁界面
        /// </summary>
        public void ClearPanel(PanelType type)
        {
            // Closing a type that is not open does nothing.
            if (panels.TryGetValue(type, out Info info))
            {
                panels.Remove(type);
                UnityEngine.Object.Destroy(info.container);
            }
        }

        public void ClearAllPanels()
        {
            // The loop walks a copy of the keys, because ClearPanel removes entries.
            foreach (PanelType type in panels.Keys.ToList())
            {
                ClearPanel(type);
            }
        }

        /// <summary>
        /// 界面类型对应的界面类：同值的各个拼写里与界面类同名的那个（优先全局命名空间的类，再优先名字以 Panel 结尾的：别名 ProcesserListBtn 也是一个按钮类的名字）
        /// </summary>
        private static Type PanelClass(PanelType type)
        {
            IEnumerable<Type> classes = typeof(PanelManager).Assembly.GetTypes()
                .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract)
                .OrderBy(t => t.Namespace == null ? 0 : 1)
                .ThenBy(t => t.Name.EndsWith("Panel") ? 0 : 1);
            foreach (Type t in classes)
            {
                // Enum.TryParse also accepts numbers and comma lists, so IsDefined requires the
                // class name to be an exact member name. The value comparison lets an alias with
                // the same number match.
                if (Enum.TryParse(t.Name, out PanelType value) && value == type && Enum.IsDefined(typeof(PanelType), t.Name))
                {
                    return t;
                }
            }
            throw new ArgumentException("没有界面类: " + type);
        }
    }
}
