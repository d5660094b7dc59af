/// <summary>
/// UserAge 的摘要说明
/// </summary>
public class UserAge
{
    /// <summary>
    /// 年龄值
    /// </summary>
    private int _AgeValue;

    /// <summary>
    /// Nothing ties AgeText to this value; each is set independently.
    /// </summary>
    public int AgeValue
    {
        get { return _AgeValue; }
        set { _AgeValue = value; }
    }

    /// <summary>
    /// 年龄对应显示文本
    /// </summary>
    private string _AgeText = string.Empty;

    public string AgeText
    {
        get { return _AgeText; }
        set { _AgeText = value; }
    }
}
