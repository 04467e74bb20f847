/*
 * Overwrites every editable column of one dbo.Vehiculos row, chosen by id, from the body of a POST
 * request. It follows the same steps as the delete in EliminarVehiculo: open one connection,
 * select the row to confirm it exists, then run the UPDATE on that connection. A missing row gives
 * 200 OK with a not-found message and no update. Success gives 200 OK with a confirmation, and
 * exceptions give 400 with their message.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.SqlClient;

namespace ListaWebApi.Controllers
{
    [Route("Vehiculos/[controller]")]
    [ApiController]
    public class ModificarVehiculo: ControllerBase
    {
        /// <summary>
        /// This body carries the key and all the new values. Stored values are not merged in, so an
        /// omitted altMax, cantTurb or cantPue arrives as 0 and overwrites its column.
        /// </summary>
        public class ParModVeh {
            [Required]
            public long id { get; set; }
            [Required]
            public string nombre { get; set; }
            [Required]
            public float velMax { get; set; }
            public float altMax { get; set; }
            public long cantTurb { get; set; }
            public long cantPue { get; set; }
        }
        [HttpPost]
        public IActionResult Post(ParModVeh par)
        {
            try
            {
                using SqlConnection conn = new SqlConnection("Data Source=sqlhost.example\\SQLEXPRESS;" +
                    "Initial Catalog=BitacoraVehiculo;" +
                    "Integrated Security=true;");
                conn.Open();
                // "*from" with no space is still valid T-SQL, since the parser separates the
                // tokens.
                string query = "select *from dbo.Vehiculos where id_Vehiculo=@id";
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@id", par.id);
                SqlDataReader lec = cmd.ExecuteReader();
                DataTable tabla = new DataTable();
                tabla.Load(lec);
                // This existence check matters: without it, an unknown id would make the UPDATE
                // affect zero rows and still return the success message.
                if(tabla.Rows.Count==0)
                {
                    ContentResult cRes = new ContentResult();
                    cRes.Content = "No se encontró el vehículo deseado";
                    return Ok(cRes);
                }
                query = "update dbo.Vehiculos set nombre_Vehiculo=@nombre" +
                        " ,velocidad_Max=@velMax" +
                        " ,altitud_Max=@altMax" +
                        " ,cantidad_Turbinas=@cantTurb" +
                        " ,cantidad_Pueblos=@cantPue" +
                        " WHERE id_Vehiculo=@id";
                // A fresh command is built because the previous one holds only @id, while the
                // update needs all six parameters, including @id again for the WHERE clause.
                cmd=new SqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@nombre", par.nombre);
                cmd.Parameters.AddWithValue("@velMax", par.velMax);
                cmd.Parameters.AddWithValue("@altMax", par.altMax);
                cmd.Parameters.AddWithValue("@cantTurb", par.cantTurb);
                cmd.Parameters.AddWithValue("@cantPue", par.cantPue);
                cmd.Parameters.AddWithValue("@id", par.id);
                cmd.ExecuteNonQuery();
                conn.Close();
                ContentResult cR = new ContentResult();
                cR.Content = "Se modificó el vehículo deseado";
                return Ok(cR);
                
            }
            catch(Exception e)
            {
                return BadRequest(e.Message);
            }
        }
    }
}
