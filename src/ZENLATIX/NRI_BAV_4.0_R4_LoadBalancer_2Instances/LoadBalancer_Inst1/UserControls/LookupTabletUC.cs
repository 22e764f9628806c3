/// <summary>
/// The lookup for tablets: the same scrips as divisions and spans instead of a table.
/// </summary>
public class UserControls_LookupTabletUC : UserControls_LookupUC
{
    public UserControls_LookupTabletUC()
    {
        strTableTag = "div";
        strRowTag = "div";
        strCellTag = "span";
    }
}
