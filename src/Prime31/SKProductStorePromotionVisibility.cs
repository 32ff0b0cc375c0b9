/*
 * Store promotion visibility for a product: default, show or hide.
 */
namespace Prime31
{
    public enum SKProductStorePromotionVisibility
    {
        Default = 0,
        Show = 1,
        Hide = 2
    }
}
