/*
 * Loads a delimited Unicode text file into a new DataSet with one table of nine fixed string
 * columns. Each line of the file becomes one row, split on any character of the delimiter string.
 */
using System;
using System.IO;
using System.Data;
using System.Text;

namespace OIL_PPC
{
	public class TextToDataSet1
	{
		public TextToDataSet1()
		{
			
		}

		public static DataSet Convert(string File,string TableName,string delimiter) 
		{
			DataSet ds=new DataSet();

				// The true flag lets a byte order mark override UTF-16.
				StreamReader sr = new StreamReader(File,Encoding.Unicode,true);
		string[] headers = {"DATE",
									"TIME",
									"LUBR_TP",
									"LUBR_ID",
									"LUBR_DSC",
									"EAN",
									"ITEM",
									"MJ",
									"QTT"};

				ds.Tables.Add(TableName);
		
				foreach (string header in headers) 
				{
					bool added=false;
					string field_name="";
					int i=0;
					// Appends "_1", "_2" and so on until the name is unique; with these distinct
					// headers the first try is taken.
					while (!added) 
					{
						string adding_field=header+field_name;

                        //To avoid SQL errors
                        adding_field = adding_field.Replace("#", "");
                        adding_field = adding_field.Replace("'", "");
                        adding_field = adding_field.Replace("&", "");

						if (!ds.Tables[TableName].Columns.Contains(adding_field)) 
						{
							ds.Tables[TableName].Columns.Add(adding_field);
							added=true;
						}
						else 
						{
							i++;
							field_name="_"+i.ToString();
						}
					}
				}

				string str = sr.ReadToEnd();
				sr.Close();
					string[] rows = str.Split("\n".ToCharArray());
            
					// A trailing newline yields an empty last line, added as a row with one empty
					// field; a line with more than nine fields makes Rows.Add throw.
					foreach (string r in rows) 
					{
						string[] items = r.TrimEnd('\r').Split(delimiter.ToCharArray());
						ds.Tables[TableName].Rows.Add(items);
					}
			return ds;

		}
	}
}
