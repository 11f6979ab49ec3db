/// <summary>场景序号（1 = 加载，2 = 地图）</summary>
public enum SceneType
{
    /// <summary>商场</summary>
    Main = 4
}
