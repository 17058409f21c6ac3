using Microsoft.Extensions.Configuration;
using System.IO;

namespace BeltaLin
{
    public class Log
    {
        public IConfigurationRoot AppJson;

        /// <summary>
        /// Opens, appends one line and closes the file on every call. AppJson must be set first,
        /// and LogFilePath must name a writable file.
        /// </summary>
        public void AddLog(string message)
        {
            //Ler o caminho do arquivo de log no appsettings
            string pathFileLog = AppJson.GetValue<string>("LogFilePath");

            //Verifica se o arquivo já existe, e cria o mesmo
            if (!File.Exists(pathFileLog))
            {
                // Close releases the handle File.Create returns, so AppendText can open the file.
                File.Create(pathFileLog).Close();
            }

            //Acessa o arquivo de Log e insere a mensagem de Log
            TextWriter tw = File.AppendText(pathFileLog);

            //Grava a mensagem de Log no final do arquivo
            tw.WriteLine(message);

            //Fecha a conexão do arquivo
            tw.Close();
        }
    }
}
