/*
 * Lists two template kinds, ContinueAssistindo and Categoria, with explicit values 0 and 1.
 */
namespace IPTV.Enum
{
    public enum TipoDataTemplate
    {
        ContinueAssistindo = 0,
        Categoria = 1
    }
}
