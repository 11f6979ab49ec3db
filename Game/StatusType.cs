/// <summary>JsonResult.code 的取值</summary>
public enum StatusType
{
    success = 1
}
