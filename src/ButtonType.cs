/// <summary>
/// Button codes; only UnUse is used, cast to int, in the startup banner request.
/// </summary>
public enum ButtonType
{

    UnUse=0,

    B1 =1,

    B2=2,

    B3=3,

    B4=4,

    Erro=911
}
