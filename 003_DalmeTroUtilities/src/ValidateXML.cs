using System;
using System.Data;
using System.Xml;
using Newtonsoft.Json;

namespace DalmeTro.Utilities
{
	internal class ValidateXML : XmlDocument
	{
		private XmlDocument xml = new XmlDocument();
		public ValidateXML() : base()
		{

		}


		public DataTable TryParseXml(string xml)
		{
			DataTable dataTable = null;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xml);

			// A root element without children, such as an empty root, yields null.
			if (!xmlDoc.DocumentElement.HasChildNodes)
				return null;

			try
			{
				//Convert the document to JSON and add to the DataSet
				//Will not work unless json root is an object or array
				DataSet ds = JsonConvert.DeserializeObject<DataSet>(convertToJson(xmlDoc));


				if (ds.Tables.Count > 0)
				{
					dataTable = ds.Tables[0];

					//Replace the @ character (mark up content) from the column name
					foreach (DataColumn col in dataTable.Columns)
					{
						// Json.NET prefixes attribute-derived property names with "@".
						col.ColumnName =  col.ColumnName.Replace("@", "");
					}
				}
				else {
					dataTable = null;
				}
				return dataTable;
			}
			catch (Exception)
			{
				throw;
			}
		}


		private static string convertToJson(XmlDocument xmlDoc)
		{
			//Get the child node (table) of the results
			XmlNodeList nodeList = xmlDoc.GetElementsByTagName(xmlDoc.DocumentElement.FirstChild.Name);

			//If only 1 result set the json array attribute to true so the json array constructor contains the results
			//This ensures the data set will have at least one record in the table so the create table will be structured properly
			if (nodeList.Count == 1)
			{
				// Json.NET's json:Array attribute forces a lone result element into a one-item
				// JSON array, so DataSet still reads it as a table.
				XmlAttribute attr = xmlDoc.CreateAttribute("json", "Array", "http://james.newtonking.com/projects/json");
				attr.InnerText = "true";
				XmlElement elem = nodeList.Item(0) as XmlElement;
				elem.Attributes.Append(attr);
			}
			// Passing true omits the root element, so the JSON root is the object of result lists
			// that DataSet expects.
			return JsonConvert.SerializeXmlNode(xmlDoc.DocumentElement, Newtonsoft.Json.Formatting.None, true);
		}
	}
}
