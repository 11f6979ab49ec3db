/// <summary>商场楼层的布局（Building.Sharp）</summary>
public enum shape
{
    shape1 = 0,
    shape2 = 1,
    shape3 = 2,
    shape4 = 3,
    shape5 = 4
}
