/*
 * Stores text files under the user's documents folder, resolving every name through
 * GetLocalFilePath; failures are written to the console and returned as false or an empty string
 * instead of being thrown.
 */
using Base.Interfaces;
using System;
using System.IO;

namespace Aplicativo.Droid.Renderers
{

    public class FileHelper : IFileHelper
    {
        public string GetLocalFilePath(string filename)
        {

            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), filename);
        }

        public bool Gravar(string filename, string text) 
        {
            try
            {
                // Append mode: each call adds one line to the end of the file, creating it if
                // absent.
                using (var writer = new StreamWriter(GetLocalFilePath(filename), true))
                {
                    writer.WriteLine(text);
                    return true;
                }
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
            }
            return false;
        }

        public string Ler(string filename)
        {
            try
            {
                using (var reader = new StreamReader(GetLocalFilePath(filename)))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            // A missing or unreadable file gives the same empty string as an empty file.
            return string.Empty;
        }
        public bool Deletar(string filename)
        {
            try
            {
                // File.Delete does not throw for a missing file, so this still returns true.
                File.Delete(GetLocalFilePath(filename));
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return false;
        }

    }
}
