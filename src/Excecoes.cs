using System;
using System.IO;
using System.Web;


namespace TratamentoExcecoes
{
    /// <summary>
    /// Writes, reads back and deletes one text log on the server. Every call resolves FileName
    /// through HttpContext.Current, so it only works while a web request is being handled.
    /// </summary>
    public class Excecoes
    {
        // Criei a propriedade "FileName" que pegará o nome do arquivo passado e
        // salvará na variável "name"
        string name = "Excecoes.txt";  // Valor padrão, caso não se passe nada.
        static readonly object trava = new object();  // Um salvamento por vez.

        public string FileName
        {
            get { return name; }

            set { name = value; }
        }

        /// <summary>
        /// Each entry is the local time, the stack trace and a dashed separator line. AppendAllText
        /// creates the file on the first save.
        /// </summary>
        public void SaveException(Exception ex)
        {
            // Criei uma string para pegar o Caminho, no Servidor, do arquivo, ou seja, do FileName
            string path = System.Web.HttpContext.Current.Server.MapPath(FileName);

            // Método que salva o StackTrace da classe System.Exception, no caminho salvo na string path
            lock (trava)
            {
                System.IO.File.AppendAllText(path, DateTime.Now.ToString() + " - " + ex.StackTrace + "\n" +
                    "------------------------------------------" + "\n");
            }
        }

        /// <summary>
        /// ReadAllText throws if the log has not been created yet or was deleted.
        /// </summary>
        public string LoadException()
        {
            // Criei uma string para pegar o Caminho, no Servidor, do arquivo, ou seja, do FileName
            string path = System.Web.HttpContext.Current.Server.MapPath(FileName);

            // Método que ler o conteúdo salvo no arquivo do Caminho path.
            return System.IO.File.ReadAllText(path);
        }

        /// <summary>
        /// File.Delete does not throw when the file is already absent.
        /// </summary>
        public void DeleteExceptions()
        {
            // Criei uma string para pegar o Caminho, no Servidor, do arquivo, ou seja, do FileName
            string path = System.Web.HttpContext.Current.Server.MapPath(FileName);

            // Método que Deleta o arquivo do Caminho path
            System.IO.File.Delete(path);
        }
    }
}
