using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms.Common;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Estatus de investigación de los RFC encontrados: el catálogo (book EstatusInvestigacion) y
    /// el cambio de estatus en los books de resultados de cada lista.
    /// </summary>
    public class CLS_EstatusInvestigacionBAL
    {
        private CLS_EstatusInvestigacionDAL EstatusDAL = new CLS_EstatusInvestigacionDAL();
        private const string TemplateVersion = "1.0.0.0";

        /// <summary>
        /// Estatus que instala la verificación de tablas. "Remover Estatus" es el que los
        /// formularios usan para quitar el estatus a un RFC.
        /// </summary>
        private static readonly string[,] DefaultValues =
        {
            { "Atendido", "El caso del RFC ya se atendió." },
            { "Congelado", "El caso del RFC está en pausa." },
            { "En Defensa", "El RFC está presentando su defensa." },
            { "Pendiente Información", "Falta información del RFC para continuar." },
            { "Remover Estatus", "Quita el estatus de investigación del RFC." }
        };

        /// <summary>
        /// Los estatus del catálogo (NUM_DOC, Estatus, Descripcion).
        /// </summary>
        public DataTable ListaEstatusInvestigacion()
        {
            return EstatusDAL.GetAll();
        }

        /// <summary>
        /// Da de alta los estatus por omisión que aún no estén en el catálogo.
        /// </summary>
        public void InstallDefaultValues()
        {
            try
            {
                for (int i = 0; i < DefaultValues.GetLength(0); i++)
                {
                    if (!EstatusDAL.Exists(DefaultValues[i, 0]))
                        EstatusDAL.Insert(new CLS_EstatusInvestigacionInfo { Estatus = DefaultValues[i, 0], Descripcion = DefaultValues[i, 1] });
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_EstatusInvestigacionBAL.InstallDefaultValues: " + ex.Message);
            }
        }

        /// <summary>
        /// Pone Estatus (vacío lo quita) a los renglones seleccionados en el book de resultados del
        /// artículo dado, y refleja el cambio en la tabla del grid, que se devuelve.
        /// </summary>
        public DataTable CambiarEstatusInvestigacion(GridCheckBoxRowSelector TempGridCheckMark, string Estatus, CLS_Enums_Info.ArticleType CurrentArticle, DataTable dt)
        {
            try
            {
                List<string> Ids = new List<string>();
                List<DataRow> Rows = new List<DataRow>();
                for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                {
                    DataRow Row = ((DataRowView)TempGridCheckMark.GetSelectedRow(i)).Row;
                    Rows.Add(Row);
                    Ids.Add(Convert.ToString(Row.Table.Columns.Contains("ID") ? Row["ID"] : Row["NUM_DOC"]));
                }
                string ListaID = string.Join(",", Ids);

                switch (CurrentArticle)
                {
                    case CLS_Enums_Info.ArticleType.Articulo69:
                        new CLS_Articulo69BAL().CambiarEstatusInvestigacion(ListaID, Estatus);
                        break;
                    case CLS_Enums_Info.ArticleType.Articulo69B:
                        new CLS_Articulo69B_BAL().CambiarEstatusInvestigacion(ListaID, Estatus);
                        break;
                    case CLS_Enums_Info.ArticleType.DOF69B:
                        new CLS_RFCDOF69BBAL().CambiarEstatusInvestigacion(ListaID, Estatus);
                        break;
                    case CLS_Enums_Info.ArticleType.NOTIFICACIONES69B:
                        new CLS_RFCNotificaciones69BBAL().CambiarEstatusInvestigacion(ListaID, Estatus);
                        break;
                    default:
                        throw new Exception("El artículo " + Convert.ToInt32(CurrentArticle) + " no tiene estatus de investigación.");
                }

                foreach (DataRow Row in Rows)
                {
                    if (Row.Table.Columns.Contains("EstatusInvestigacion"))
                        Row["EstatusInvestigacion"] = Estatus;
                    if (Row.Table.Columns.Contains("UsuarioCambioEstatus"))
                        Row["UsuarioCambioEstatus"] = gUsuario.Login;
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_EstatusInvestigacionBAL.CambiarEstatusInvestigacion: " + ex.Message);
            }
        }

        /// <summary>
        /// Pone el estatus general (vacío lo quita) a los RFC seleccionados en los books de
        /// resultados del 69-B del SAT, del DOF y de las notificaciones.
        /// </summary>
        public void CambiarEstatusInvestigacionGeneral(GridCheckBoxRowSelector TempGridCheckMark, string Estatus)
        {
            try
            {
                List<string> Rfcs = new List<string>();
                for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                    Rfcs.Add(Convert.ToString(((DataRowView)TempGridCheckMark.GetSelectedRow(i))["RFC"]));
                string ListaRfcs = string.Join(",", Rfcs);

                new CLS_Articulo69B_BAL().CambiarEstatusInvestigacionSATGeneral(ListaRfcs, Estatus);
                new CLS_RFCDOF69BBAL().CambiarEstatusInvestigacionDOFGeneral(ListaRfcs, Estatus);
                new CLS_RFCNotificaciones69BBAL().CambiarEstatusInvestigacionNOTGeneral(ListaRfcs, Estatus);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_EstatusInvestigacionBAL.CambiarEstatusInvestigacionGeneral: " + ex.Message);
            }
        }

        /// <summary>
        /// Estructura del book del catálogo de estatus.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_EstatusInvestigacionDAL.BookName, "Catálogo de estatus de investigación de los RFC.", TemplateVersion,
                CLS_BookStructureBuilder.GetFields("Estatus,Texto,150", "Descripcion,Texto,500"));
        }
    }
}
