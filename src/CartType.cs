/// <summary>
/// Where a purchase was started: the shop panel or the slide-out offer.
/// </summary>
public enum CartType
{
    Shop,
    SlideOutOffer
}
