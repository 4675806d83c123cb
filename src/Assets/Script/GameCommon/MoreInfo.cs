/// <summary>
/// Plain data holder: public id, num and selectIndex fields, no methods.
/// </summary>
public class MoreInfo
{
    public int id;
    public int num;
    public int selectIndex;
}
