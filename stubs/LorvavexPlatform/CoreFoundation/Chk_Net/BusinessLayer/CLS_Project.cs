// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer): the
// projects installed on this machine, kept in Projects.sys in the application's folder. In the
// stand-in Projects.sys is plain XML:
//   <Projects><CLS_ProjectInfo><Id>1</Id><ConfigurationName>...</ConfigurationName>...</CLS_ProjectInfo>...</Projects>
// (one CLS_ProjectInfo element per project, child elements named after its properties).
// A missing file means no project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer
{
    public class CLS_Project
    {
        public const string FileName = "Projects.sys";

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<CLS_ProjectInfo>), new XmlRootAttribute("Projects"));

        /// <summary>All projects of Projects.sys; empty when the file does not exist.</summary>
        public List<CLS_ProjectInfo> DeserializeProjects()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
            if (!File.Exists(path))
                return new List<CLS_ProjectInfo>();
            using (FileStream stream = File.OpenRead(path))
            {
                return (List<CLS_ProjectInfo>)Serializer.Deserialize(stream);
            }
        }

        /// <summary>The project with that id, or null when Projects.sys does not have it.</summary>
        public CLS_ProjectInfo GetProjectFromSys(int Id)
        {
            return DeserializeProjects().Find(project => project.Id == Id);
        }
    }
}
