using System;
using System.Collections.Generic;
using System.IO;


namespace DaldaZa.Classes
{
    public class FilesHelper
    {
        //obtener la imagen
        
        public static byte[] ReadFully(Stream input)
        {
            // Copies from the stream's current position to its end. The caller still owns input
            // and must dispose it.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                input.CopyTo(memoryStream);
                return memoryStream.ToArray(); //aqui retorna los bytes de la imagen
            }
        }
    }
}
