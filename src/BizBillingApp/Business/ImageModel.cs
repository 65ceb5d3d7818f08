namespace BizBillingApp.Business
{
    /// <summary>
    /// The attachment page's image model; the page holds one and sets nothing on it.
    /// </summary>
    public class ImageModel
    {
    }
}
