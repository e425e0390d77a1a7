/*
 * Turns a licence code into a functionality code plus display date and name via RennedorLicence:
 * ReadNumber yields the formatted date that CheckNumber then needs.
 */
#region using

using ClassLib;
using System.Windows.Forms;


using System.Security.Cryptography;


#endregion

namespace OEM_KS98.Views
{
    public static class License
    {
        public static int GetFunctionality(int licenceCode, out string datum, out string name)
        {
            string formatiertesdatum;
            int version, product, year, week;

            int code = RennedorLicence.ReadNumber(licenceCode,
                out formatiertesdatum, out name);
            if (code == 0)
            {
                code = RennedorLicence.CheckNumber(licenceCode,
                    formatiertesdatum, out licenceCode, out version, out product,
                    out week, out year);
                // Only results above 1 get a date, e.g. product 3, week 7, year 20 gives
                // "3.07.20", week zero-padded.
                if (code > 1)
                {
                    datum = string.Format("{0}.{1,2:00}.{2}", product, week, year);
                }
                else
                {
                    datum = string.Format("---");
                }
            }
            else
            {
                datum = string.Format("---");
                // Any nonzero ReadNumber result is reported as -1.
                code = -1;
            }
            return code;
        }

    }
}
