/*
 * Holds enrolled template bytes with their backup number and the face and FP template versions.
 */
namespace ralroNor.ClassObj
{
    public class EnrollData
    {
        public int BackupNumber { get; set; }
        public byte[] bytData { get; set; }
        public int TemplateFaceVersion { get; set; }
        public int TemplateFPVersion { get; set; }
    }
}
