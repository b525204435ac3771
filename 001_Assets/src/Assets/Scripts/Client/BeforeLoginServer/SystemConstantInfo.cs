/// <summary>
/// One cloud config constant, holding two integers read from SystemConstant.
/// </summary>
public class SystemConstantInfo
{
    public int value1;

    public int value2;
}
