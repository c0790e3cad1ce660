/*
 * Opens the SQLite file at path read-only and returns its whole contents as indented XML with no
 * declaration, or, when SQLite raises an error, that error's message in place of the XML.
 * GetTableNames first collects every table name from sqlite_master, sorted by name. ReadFile then
 * runs a SELECT * over each table and writes the rows and columns into a StringBuilder through an
 * XmlWriter. Exceptions other than SqliteException are not caught and reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Android.Content;
using Microsoft.Data.Sqlite;

[assembly: Xamarin.Forms.Dependency(typeof(DbSqlXmlConverter.Droid.Custom.XmlConverter))]
namespace DbSqlXmlConverter.Droid.Custom
{
    /// <summary>
    /// Reads an SQLite database into XML: a table element for each table, a row element for each row,
    /// and a column element with each column's name and value; a NULL column has null="true".
    /// </summary>
    class XmlConverter : Interface.IXML
    {
        public string ReadFile(Context context, string path)
        {
            var text = new StringBuilder();
            try
            {
                // Read-only mode means the file is never changed. Disposing the XmlWriter at the
                // end of this block flushes its buffered output into text, so text is complete
                // only after both using blocks close.
                using (var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadOnly }.ToString()))
                using (var xml = XmlWriter.Create(text, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
                {
                    // Errors from opening or querying, such as a file that is not a database,
                    // arrive as SqliteException and are turned into the returned message below.
                    connection.Open();
                    xml.WriteStartElement("database");
                    xml.WriteAttributeString("name", Path.GetFileName(path));
                    // The names are read into a list first, so the sqlite_master reader is closed
                    // before any per-table reader is opened on the same connection.
                    foreach (var table in GetTableNames(connection))
                    {
                        xml.WriteStartElement("table");
                        xml.WriteAttributeString("name", table);
                        var command = connection.CreateCommand();
                        // The name is quoted as an identifier, with each embedded double quote
                        // doubled: odd "table" becomes "odd ""table""", so names with spaces or
                        // quotes still select the right table.
                        command.CommandText = "SELECT * FROM \"" + table.Replace("\"", "\"\"") + "\"";
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                xml.WriteStartElement("row");
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    xml.WriteStartElement("column");
                                    xml.WriteAttributeString("name", reader.GetName(i));
                                    // NULL becomes null="true" with empty content, a blob becomes
                                    // base64 text, and anything else is formatted with the
                                    // invariant culture, so a REAL 1.5 is written as "1.5" on
                                    // every device locale.
                                    var value = reader.GetValue(i);
                                    if (value is DBNull)
                                        xml.WriteAttributeString("null", "true");
                                    else if (value is byte[] blob)
                                        xml.WriteBase64(blob, 0, blob.Length);
                                    else
                                        xml.WriteString(Convert.ToString(value, CultureInfo.InvariantCulture));
                                    xml.WriteEndElement();
                                }
                                xml.WriteEndElement();
                            }
                        }
                        xml.WriteEndElement();
                    }
                    xml.WriteEndElement();
                }
            }
            catch (SqliteException ex)
            {
                // Any XML written so far is discarded, and the caller gets the text of the
                // message, for example "SQLite Error 26: 'file is not a database'.".
                return ex.Message;
            }
            return text.ToString();
        }

        /// <summary>
        /// Sorting uses SQLite's default binary order, so "odd ..." comes before "people". Any
        /// entry of type table is listed, including ones SQLite creates itself, such as
        /// sqlite_sequence for AUTOINCREMENT tables.
        /// </summary>
        static List<string> GetTableNames(SqliteConnection connection)
        {
            var names = new List<string>();
            var command = connection.CreateCommand();
            command.CommandText = "SELECT name FROM sqlite_master WHERE type = $type ORDER BY name";
            command.Parameters.AddWithValue("$type", "table");
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                    names.Add(reader.GetString(0));
            }
            return names;
        }

        public string SaveFile(string fileName)
        {
            throw new NotImplementedException();
        }

        public void OpenFile(string fileName)
        {
            throw new NotImplementedException();
        }
    }
}
