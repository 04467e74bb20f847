/*
 * Returns every row of dbo.Vehiculos for GET /Vehiculos. The rows are loaded into a DataTable,
 * which the Newtonsoft formatter writes out as a JSON array with one object per row.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;


namespace ListaWebApi.Controllers
{
    [Route("[controller]")]
    [ApiController]
   
    
    public class Vehiculos : ControllerBase
    {
        [HttpGet]
        public IActionResult Get()
        {
            using SqlConnection conn = new SqlConnection("Data Source=sqlhost.example\\SQLEXPRESS;" +
                "Initial Catalog=BitacoraVehiculo;"+
                "Integrated Security=true;");
            conn.Open();
            string query = "select * from dbo.Vehiculos";
            SqlCommand cmd=new SqlCommand(query, conn);
            SqlDataReader lec = cmd.ExecuteReader();
            DataTable tabla = new DataTable();
            tabla.Load(lec);
            return Ok(tabla);
        }

        
    }
}
