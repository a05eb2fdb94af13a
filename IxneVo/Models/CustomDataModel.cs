namespace IxneVo.Models
{
    /// <summary>
    /// The portal's answer to every call: str1 is "1" for success, the other fields depend on the call.
    /// </summary>
    public class CustomDataModel
    {
        public string str1 { get; set; }
        public string str2 { get; set; }
        public string str3 { get; set; }
        public string str4 { get; set; }
        public string str5 { get; set; }
        public string str6 { get; set; }
        public string str7 { get; set; }
        public string str8 { get; set; }
        public string str9 { get; set; }
        public string str10 { get; set; }
        public string str11 { get; set; }
    }
}
