/// <summary>
/// Ad kind codes; UIManager casts Banner and Image to int for SDKManager requests.
/// </summary>
public enum AdvertisingType
{

    Untitle=0,


    Banner = 1,

    Image=2,

    Vidio=3,

    Share=4
}
