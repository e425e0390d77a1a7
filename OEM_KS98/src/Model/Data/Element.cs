/*
 * One image slot on a page: a numbered entry with ON and OFF image names and a position, plus the
 * grid column names and the index order used when it is turned into a string row.
 */
using OEM_KS98.src.Data;

namespace OEM_KS98.src.Model.Data
{
    public struct Element
    {
        public Element(int InternID)
        {
            this.InternID = InternID;
            this.NameON = string.Empty;
            this.NameOFF = string.Empty;
            this.PosX = 0;
            this.PosY = 0;
        }

        public int InternID;
        public string NameON;
        public string NameOFF;
        public int PosX;
        public int PosY;

        public const string ColItem = "ColItem";
        public const string ColStateOn = "ColStateOn";
        public const string ColStateOff = "ColStateOff";
        public const string ColPosX = "ColPosX";
        public const string ColPosY = "ColPosY";

        /// <summary>
        /// Row order puts the OFF name before the ON name; ToStringArray writes in exactly this
        /// order.
        /// </summary>
        public const int IndexInternID = 0;
        public const int IndexNameOFF = 1;
        public const int IndexNameON = 2;
        public const int IndexPosX = 3;
        public const int IndexPosY = 4;

        public string[] ToStringArray()
        {
            return new string[] { InternID.ToString(), NameOFF, NameON, PosX.ToString(), PosY.ToString() };
        }
    }
}
