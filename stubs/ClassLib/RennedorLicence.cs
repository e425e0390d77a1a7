// Stand-in for the licence library ClassLib (RennedorLicence, FormLicense), which is not available.
// It always refuses: no number, setting or date makes a licence valid, so the program runs as a demo.
namespace ClassLib
{
    public static class RennedorLicence
    {
        /// <summary>Reads the stored licence number; the stand-in has none and answers as for a missing licence.</summary>
        public static int ReadNumber(int licenceCode, out string formattedDate, out string name)
        {
            formattedDate = string.Empty;
            name = string.Empty;
            return -1;
        }

        /// <summary>Checks a licence number; the stand-in refuses every number.</summary>
        public static int CheckNumber(int licenceCode, string formattedDate, out int number, out int version, out int product, out int week, out int year)
        {
            number = version = product = week = year = 0;
            return -1;
        }
    }
}
