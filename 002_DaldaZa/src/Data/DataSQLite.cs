using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using DaldaZa.Models;
using Console = System.Console;

namespace DaldaZa.Data
{
    /// <summary>
    /// Clase que maneja la persistencia local
    /// </summary>
    public class DataSQLite
    {
        ///Variable para manejar la conexion
        private SQLiteConnection connection;
       
        ///Variable estatica que almacena la lamada de esta clase
        private static DataSQLite instancia;

        //Propiedad que nos devuelve el estado de la respuesta
        public string EstadoMensaje;


        /// <summary>
        /// Obtener la Instancia a este clase
        /// </summary>
        public static DataSQLite Instancia
        {
            /// <summary>
            /// Metodo Get, el cual valida que estaonce inicializada la clase
            /// </summary>
            get
            {
                ///Verifica que la intancia este inicializada
                if (instancia == null)
                {
                    //Devuelve una excepcion si no est inizializada
                    throw new Exception("Debe llamar al inicializador");
                }
                //Se retorna la instancia
                return instancia;
            }
        }
        /// <summary>
        /// Metodo que actualiza el estado de la intancia estatica, en caso que la base de datos cambie
        /// </summary>
        /// <param name="filename"></param>
        public static void Inicializador(string filename)
        {
            // A null path throws before the old instance is touched, so the current connection
            // stays open.
            if (filename == null)
            {
                throw new Exception("Debe llamar al inicializador");
            }

            // The previous connection is closed before it is replaced. Anyone still holding the
            // old instance is left with a closed connection.
            if (instancia != null)
            {
                instancia.connection.Close();
            }

            // Instancia throws until this line has run at least once.
            instancia = new DataSQLite(filename);
        }

        /// <summary>
        /// Opens the database file at dbPath and creates the Parameter and User tables. CreateTable
        /// keeps an existing table and its rows rather than dropping them.
        /// </summary>
        public DataSQLite(string dbPath)
        {
            /// <summary>
            /// Crear la instacia a la base de datos SQLite
            /// </summary>
            connection = new SQLiteConnection(dbPath);
            /// <summary>
            /// Crear el objeto de la tabla Parametros
            /// </summary>
            connection.CreateTable<Parameter>();
            /// <summary>
            /// Crear el objeto de la tabla User
            /// </summary>
            connection.CreateTable<User>();
        }

        /// <summary>
        /// Metodo para Guardar los Parametros del Inicio/Configuracion
        /// </summary>
        /// <param name="uRLBase">Servidor el cual se comunicara el App Movil</param>
        /// <param name="option">orden en el que se mostrara en los archivos areas</param>
        public int AddParameters(string uRLBase, string option)

        {
            // Stays 0 when anything throws, so a return of 0 means nothing was saved and the error
            // text is in EstadoMensaje.
            var cant = 0;
            try
            {
                // Only the delete runs under the lock; the insert below does not. The lock object
                // is static, so every instance shares it.
                lock (locker)
                {
                    /// <summary>
                    /// Borrar todos los registros de la Tabla Parametros
                    /// </summary>
                    connection.DeleteAll<Parameter>();
                }

                // The table was just cleared, so after this method it holds at most one Parameter
                // row: the last server saved.
                var objeto = new Parameter()
                {
                    /// <summary>
                    /// Referenciar y almacenar el valor del SERVIDOR seleccionado
                    /// </summary>
                    Option = option,
                    /// <summary>
                    /// Referenciar y almacenar la DIREECION del servidor a conectar con APIS del backend
                    /// </summary>
                    URLBase = uRLBase,
                   

                };
                /// <summary>
                /// almacenar objeto en la Tabla 
                /// </summary>
                cant = connection.Insert(objeto);
                /// <summary>
                /// almacenar cantidad de registros afectados en la tabla
                /// </summary>
                EstadoMensaje = string.Format("Cantidad Filas Afectadas {0}", cant);

            }
            catch (Exception ex)
            {
                // If the delete succeeded but the insert failed, the table is left empty.
                EstadoMensaje = ex.Message;
            }

            return cant;
        }

        /// <summary>
        /// Obtener todos los Objetos Guardados en la Tabla Parametros
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Parameter> GetAllParam()
        {
            try
            {
                
                // Table<T>() returns a deferred query that runs when enumerated, so read errors
                // reach the caller and not this catch.
                return connection.Table<Parameter>();
            }
            catch (Exception ex)
            {
                EstadoMensaje = ex.Message;
            }

            // Reached only when building the query throws. The caller gets an empty sequence and
            // the message in EstadoMensaje.
            return Enumerable.Empty<Parameter>();
        }

        /// <summary>
        /// Borrar todos los Objetos Guardados en la Tabla Usuario
        /// </summary>
        /// <returns></returns>
        public int BorrarUsuario()

        {
            // cant is never updated, so this returns 0 on every path. Only a failure writes
            // EstadoMensaje; a success leaves the previous message in place.
            var cant = 0;
            try
            {
                lock (locker)
                {
                    /// <summary>
                    /// Borrar todos los registros de la Tabla 
                    /// </summary>
                    connection.DeleteAll<User>();
                }
               

            }
            catch (Exception ex)
            {
                EstadoMensaje = ex.Message;
            }

            return cant;
        }
        /// <summary>
        /// Metodo para almacenar Objetos del Usuario
        /// </summary>
        /// <param name="Cod_Usuario">Codigo asociado al Usuario</param>
        /// <param name="UserName">Nombre del Usuario</param>
        /// <param name="Email">Correo del Usuario</param>
        /// <param name="Nombres">Nombres del Usuario</param>
        /// <param name="Apellidos">Apellidos del Usuario</param>
        /// <param name="DisplayName">Nombre de usuario a mostra</param>
        /// <param name="TokenId">Codigo del Token</param>
        /// <param name="Cod_Rol">Rol del Usuario</param>
        /// <param name="CodigoEmpleado">Ccodigo del Empleado Asociado al Usuario en Nav</param>
        /// <param name="AccessToken">token e Acceso del Usuario</param>
        /// <param name="TokenType">Tipo de Token</param>
        /// <param name="TokenExpires">Tiempo en el que token expira</param>
        /// <param name="Password">Contraseña</param>
        /// <param name="IsRemembered">Recordar usuario</param>
        /// <param name="IsRememberedHuella">Recordar acceso con huella</param>
        public int AddUsers(int Cod_Usuario, string UserName, string Email, string Nombres, string Apellidos, string DisplayName,
                                        Guid? TokenId, string Cod_Rol, int CodigoEmpleado, string AccessToken,
                                            string TokenType, DateTime TokenExpires, string Password, bool IsRemembered, bool IsRememberedHuella)

        {
            // Stays 0 on any exception, so 0 means no user was stored.
            var cant = 0;
            try
            {
                // Any stored user is removed first, so the table holds at most one user: the last
                // one saved.
                lock (locker)
                {
                    /// <summary>
                    /// Borrar todos los objetos o registros de la Tabla Usuarios
                    /// </summary>
                    connection.DeleteAll<User>();
                }

                // TokenId may be null; every other argument is stored exactly as passed in.
                var objeto = new User()
                {
                    /// <summary>
                    /// Referenciar y almacenar el valor del Usuario logueado
                    /// </summary>
                    Cod_Usuario = Cod_Usuario,
                    /// <summary>
                    /// Referenciar y almacenar el valor del Nombre de Usuario
                    /// </summary>
                    UserName = UserName,
                    /// <summary>
                    /// Referenciar y almacenar el valor del Email o correo del Usuario
                    /// </summary>
                    Email = Email,
                    /// <summary>
                    /// Referenciar y almacenar el valor del Nombre
                    /// </summary>
                    Nombres = Nombres,
                    /// <summary>
                    /// Referenciar y almacenar el valor del Apellido
                    /// </summary>
                    Apellidos = Apellidos,
                    /// <summary>
                    /// Referenciar y almacenar el valor del Nombre de usuario a mostrar
                    /// </summary>
                    DisplayName = DisplayName,
                    /// <summary>
                    /// Referenciar y almacenar el valor del ide del token
                    /// </summary>
                    TokenId = TokenId,
                    /// <summary>
                    /// Referenciar y almacenar el valor del Rol del Usurio
                    /// </summary>
                    Cod_Rol = Cod_Rol,
                    /// <summary>
                    /// Referenciar y almacenar el valor del Codigo de Empleado en NVISION
                    /// </summary>
                    CodigoEmpleado = CodigoEmpleado,
                    /// <summary>
                    /// Referenciar y almacenar el valor del token de Acceso
                    /// </summary>
                    AccessToken = AccessToken,
                    /// <summary>
                    /// Referenciar y almacenar el valor del tipo de token
                    /// </summary>
                    TokenType = TokenType,
                    /// <summary>
                    /// Referenciar y almacenar el valor del tiempo de vigencia del token
                    /// </summary>
                    TokenExpires = TokenExpires,
                    /// <summary>
                    /// Referenciar y almacenar el valor de la contraseña con que accedera a la app
                    /// </summary>
                    Password = Password,
                    /// <summary>
                    /// Referenciar y almacenar el valor que indica si le damos click a recordar usuario
                    /// </summary>
                    IsRemembered = IsRemembered,
                    /// <summary>
                    /// Referenciar y almacenar el valor que indica si le damos click a recordar acceso
                    /// con la huella digital
                    /// </summary>
                    IsRememberedHuella = IsRememberedHuella

                };
                /// <summary>
                /// Almacenar Objeto en la tabla de Usuarios
                /// </summary>
                cant = connection.Insert(objeto);
                /// <summary>
                /// mostrar la cantidad de registro almacenado en la tabla
                /// </summary>
                EstadoMensaje = string.Format("Cantidad Filas Afectadas {0}", cant);

            }
            catch (Exception ex)
            {
                // If the delete succeeded but the insert failed, no user is left stored.
                EstadoMensaje = ex.Message;
            }

            return cant;
        }

        /// <summary>
        /// Obtener todos los Objetos Guardados en la Tabla Usuario
        /// </summary>
        /// <returns></returns>
        public IEnumerable<User> GetAllUser()
        {
            try
            {
                // Deferred query: it runs on enumeration, outside this try.
                return connection.Table<User>();
            }
            catch (Exception ex)
            {
                EstadoMensaje = ex.Message;
            }

            // Reached only when building the query throws.
            return Enumerable.Empty<User>();
        }

        /// <summary>
        /// Static, so one lock covers all instances, including one replaced by Inicializador.
        /// </summary>
        private static object locker = new object();
    }
}
