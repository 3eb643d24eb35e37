// A stand-in for the spreadsheet service that the balance is read from: here each sheet is the
// file data/<sheetName>.csv beside the program, its first row naming the fields.
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;

public static class LANRIDORCloud
{
	public static T[] ReadSheet<T>(string bookId, string sheetName)
	{
		var config = new CsvConfiguration(CultureInfo.InvariantCulture) { MemberTypes = MemberTypes.Fields };
		using (var reader = new StreamReader(Path.Combine(System.AppContext.BaseDirectory, "data", sheetName + ".csv")))
		using (var csv = new CsvReader(reader, config))
		{
			return csv.GetRecords<T>().ToArray();
		}
	}
}
