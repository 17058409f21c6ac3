/*
 * Reads product image rows flagged with ATUALIZAIMAGEM = 1 and turns each row's five image columns
 * into Image objects. GetImagens walks the rows one at a time. For option 2 rows it calls
 * PathToBase64 to replace the file path with the file's Base64 content, while option 1 rows keep
 * the column text as the URL. Results are grouped per row, and rows yielding no image are dropped.
 */
using BeltaLin.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeltaLin.Repository
{
    public class ImageRepository : DataWorker
    {
        public ImageRepository(string name, string connectionString) : base(name, connectionString)
        {
        }

        public async Task<List<List<Image>>> GetImagens()
        {
            // The outer list has one entry per row that produced at least one image, and each
            // inner list holds that row's images in column order.
            var imagens = new List<List<Image>>();

            try
            {
                using (var connection = database.CreateOpenConnection())
                {
                    var commandText = string.Format("SELECT ID, GRADECOR, OPCAO, IMAGEMA, IMAGEMB, IMAGEMC, IMAGEMD, IMAGEME " +
                                                "FROM ADD_EC_PRODUTO_IMAGEM " +
                                                "WHERE ATUALIZAIMAGEM = 1");

                    using (var command = database.CreateCommand(commandText, connection))
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var imagensProduto = new List<Image>();

                                // Each letter picks one image column, IMAGEMa to IMAGEMe, and its
                                // index sets the position: IMAGEMa is position 1 and IMAGEMe is
                                // position 5.
                                var letras = "abcde";

                                for (int i = 0; i < letras.Length; i++)
                                {
                                    char letra = letras[i];

                                    // Convert.ToString turns a DBNull column into an empty string,
                                    // so null, empty and whitespace-only columns are skipped
                                    // without creating an image.
                                    if (!string.IsNullOrWhiteSpace(Convert.ToString(reader[$"IMAGEM{letra}"])))
                                    {
                                        string url = Convert.ToString(reader[$"IMAGEM{letra}"]);

                                        var opcao = Convert.ToInt32(reader["OPCAO"]);

                                        // A row whose OPCAO is neither 1 nor 2 contributes no
                                        // images, even when its image columns are filled.
                                        if (opcao == 1 || opcao == 2)
                                        {
                                            if (Convert.ToInt32(reader["OPCAO"]) == 2)
                                            {
                                                // PathToBase64 returns null when the file can't be
                                                // read, and the image is still added with that null
                                                // Url.
                                                url = PathToBase64(Convert.ToString(reader[$"IMAGEM{letra}"]));
                                            }
                                            else if (Convert.ToInt32(reader["OPCAO"]) == 1)
                                            {
                                                url = Convert.ToString(reader[$"IMAGEM{letra}"]);
                                                if (url == null)
                                                    continue;

                                            }

                                            Image image = new Image
                                            {
                                                Codigo = Convert.ToString(reader["ID"]),
                                                Variacao = Convert.ToString(reader["GRADECOR"]),
                                                Posicao = i + 1,
                                                Opcao = opcao,
                                                Url = url
                                            };

                                            imagensProduto.Add(image);
                                        }
                                    }
                                }

                                // A row with no usable image adds nothing, so the outer list can
                                // be shorter than the number of rows read.
                                if (imagensProduto.Count > 0)
                                {
                                    imagens.Add(imagensProduto);
                                }

                            }
                        }
                    }

                    connection.Close();
                }

                // Nothing is awaited before this point, so the work runs synchronously and the
                // returned task is already complete.
                await Task.CompletedTask;
                return imagens;
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException, but callers see a plain
                // Exception with the same message.
                throw new Exception(ex.Message, ex);
            }
        }

        public string PathToBase64(string path)
        {
            try
            {
                byte[] fileBytes = System.IO.File.ReadAllBytes(path);

                string fileToBase64 = Convert.ToBase64String(fileBytes);

                return fileToBase64;
            }
            catch (Exception)
            {
                // Any read failure, such as a missing file or denied access, comes back only as a
                // null result.
                return null;
            }
        }
    }
}
