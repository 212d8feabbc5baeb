/*
 * Loads a CSV table of stage-clear dialog lines and groups the rows by Filtering_Num into
 * ClearStageDialog objects that keep the rows in file order. Get looks up a group and returns the
 * dialog texts, sounds and sound importance indexes of the rows with a given Region_Num, as three
 * arrays whose positions match. An unknown group yields three empty arrays and an editor error
 * log.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Assets.Script.Engine
{
    public static class ClearStageDialogTable
    {
        #region Column Name 
        const string Filtering_Num = "Filtering_Num";
        const string Dialog = "Dialog";
        const string Region_Num = "Region_Num";
        const string Sound = "Sound";
        const string SoundImportanceIdx = "SoundIptIdx";
        #endregion Column Name 

        public static string[] ColumnNames
        {
            get
            {
                return new string[]{ 
                    Filtering_Num,
                    Dialog, 
                    Region_Num,
                };
            }
        }

        /// <summary>
        /// Maps a filtering number to its dialog group; static and shared, and replaced as a whole
        /// by Load.
        /// </summary>
        static readonly Dictionary<int, ClearStageDialog> elements = new Dictionary<int, ClearStageDialog>();
        public static void Load(Stream stream)
        {
            // Cleared first, so a second Load replaces the data instead of adding to it; rows with
            // the same Filtering_Num join one group.
            elements.Clear();
            CSVData csv = CSVLoader.Load(stream, ',');
            for (int i = 0; i < csv.RowCount; ++i)
            {
                CSVRow rowdata = csv.GetRow(i);
                int fileteringNum = rowdata.GetInt(Filtering_Num);
                if (!elements.ContainsKey(fileteringNum)) elements.Add(fileteringNum, new ClearStageDialog());

                // Missing Dialog or Sound cells become empty strings through SafeGetString, while
                // Region_Num and SoundIptIdx are read with GetInt.
                elements[fileteringNum].Add(rowdata.SafeGetString(Dialog, string.Empty), rowdata.GetInt(Region_Num), rowdata.SafeGetString(Sound, string.Empty),
                    rowdata.GetInt(SoundImportanceIdx));
            }
        }

        public static string[] Get(int filteringNum, int regionNum, out string[] sounds, out int[] soundImportanceIdx)
        {
            if (!elements.ContainsKey(filteringNum))
            {
                Util.EditorLogError("Filtering Num not exists : " + filteringNum);
                sounds = new string[0];
                soundImportanceIdx = new int[0];
                return new string[0];
            }
            var r = elements[filteringNum].Get(regionNum, out sounds, out soundImportanceIdx);

            return r;
        }

        public static void Clear()
        {
            elements.Clear();
        }

        /// <summary>
        /// Holds the rows of one filtering number in the order they were loaded.
        /// </summary>
        public class ClearStageDialog
        {
            public class Element
            {
                public Element(string dialog, int regionNum, string sound, int soundImportanceIdx) 
                {
                    Dialog = dialog;
                    RegionNum = regionNum;
                    Sound = sound;
                    SoundImportanceIdx = soundImportanceIdx;
                }
                public int RegionNum { get; private set; }
                public string Sound { get; private set; }
                public int SoundImportanceIdx { get; private set; }
                string _Dialog;
                public string Dialog
                {
                    get
                    {
                        // The text is stored raw and the substitutions run on every read, so the
                        // result uses whatever Util.ReplaceCommonSubstitutions produces at that
                        // moment.
                        return Util.ReplaceCommonSubstitutions(_Dialog);
                    }
                    private set
                    {
                        _Dialog = value;
                    }
                }
            }

            readonly List<Element> m_elements = new List<Element>();

            public void Add(string dialog, int regionNum, string sound, int soundImportanceIdx) { m_elements.Add(new Element(dialog, regionNum, sound, soundImportanceIdx)); }
            /// <summary>
            /// The three filters walk the same list in the same order, so index i of each array
            /// describes the same row; a region with no rows gives three empty arrays.
            /// </summary>
            public string[] Get(int regionNum, out string[] sounds, out int[] soundImportanceIdx)
            {
                sounds = m_elements.Where(element => element.RegionNum == regionNum).Select(element => element.Sound).ToArray();
                soundImportanceIdx = m_elements.Where(element => element.RegionNum == regionNum).Select(element => element.SoundImportanceIdx).ToArray();
                return m_elements.Where(element => element.RegionNum == regionNum).Select(element => element.Dialog).ToArray();
            }
        }
    }
}
