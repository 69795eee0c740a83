/*
 * The user as Base sees it: only its server code.
 */
namespace Base.Interfaces
{
    public interface IUsuario
    {
        int Codigo { get; set; }
    }
}
