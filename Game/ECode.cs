/// <summary>JsonResult.code 的取值</summary>
public enum ECode
{
    Success = 1
}
