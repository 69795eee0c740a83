/*
 * Platform file access: a local path lookup, plus writing, reading and deleting text files.
 */
namespace Base.Interfaces
{
    public interface IFileHelper
    {
        string GetLocalFilePath(string filename);
        bool Gravar(string filename, string text);
        string Ler(string filename);
        bool Deletar(string filename);
    }
}
