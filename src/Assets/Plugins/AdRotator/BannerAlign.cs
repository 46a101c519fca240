namespace Elreno.Adrotator
{
    public enum BannerAlign
    {
        Top,
        Bottom
    }
}
