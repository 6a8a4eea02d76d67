/*
 * Pairs a sector code with its description, both as strings.
 */
namespace TalvoFen.Classes
{
    public class SectorListData
    {
        public string SECTOR_CODE;
        public string SECTOR_DESC;
    }
}
