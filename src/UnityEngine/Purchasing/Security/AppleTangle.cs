namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// Decoded by Convert.FromBase64String during static initialization; a malformed string
        /// would surface as a TypeInitializationException on first use of AppleTangle.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("Mi4nYhAtLTZiAQNyXFVPcnRydnAmd2FXCVcbX/HWtbTe3I0S+IMaEkppRENHR0VAQ1RcKjY2MjF4bW01RHJNREEXX1FDQ71GR3JBQ0O9cl8wIyE2KyEnYjE2IzYnLycsNjFsckWuP3vByRFikXqG8/3YDUgpvWm+clNEQRdGSFFIAzIyLidiCywhbHPAQ0JES2jECsS1ISZHQ3LDsHJoRPd477ZNTELQSfNjVGw2l35PmSBUNiskKyEjNidiIDtiIyw7YjIjMDYQJy4rIywhJ2ItLGI2KisxYiEnMDYqLTArNjtzVHJWREEXRkFRTwMydNsObzr1r87ZnrE12bA0kDVyDYNtcsOBREppRENHR0VAQHLD9FjD8SAuJ2IxNiMsJiMwJmI2JzAvMWIjgiFxNbV4RW4UqZhNY0yY+DFbDfdsAuS1BQ89ShxyXURBF19hRlpyVF3TmVwFEqlHrxw7xm+pdOAVDheuwlZpkisF1jRLvLYpz2wC5LUFDz1kcmZEQRdGSVFfAzIyLidiAScwNjhywEM0ckxEQRdfTUNDvUZGQUBDZqCpk/UynU0Ho2WIsy86r6X3VVUrJCshIzYrLSxiAzc2Ki0wKzY7c39kJWLIcSi1T8CNnKnhbbsRKBkmPQPq2ruTiCTeZilTkuH5pllogV0yLidiAScwNiskKyEjNistLGIDN03ff7FpC2pYiryM9/tMmxxelIl/YgEDcsBDYHJPREtoxArEtU9DQ0PX3DhO5gXJGZZUdXGJhk0PjFYrk1RyVkRBF0ZBUU8DMjIuJ2IQLS02LCZiIS0sJis2Ky0sMWItJGI3MScLmjTdcVYn4zXWi29AQUNCQ+HAQ13HwcdZ238FdbDr2QLMbpbz0lCaaMQKxLVPQ0NHR0JyIHNJcktEQRdiIywmYiEnMDYrJCshIzYrLSxiMkoccsBDU0RBF19iRsBDSnLAQ0Zy83IarhhGcM4q8c1fnCcxvSUcJ/5ywEb5csBB4eJBQENAQENAck9ESwc8XQ4pEtQDy4Y2IElSwQPFccjDR0JBwENNQnLAQ0hAwENDQqbT60v8tjHZrJAmTYk7DXaa4Hy7Or0pipt0PYPFF5vl2/twALmalzPcPOMQNTVsIzIyLidsIS0vbSMyMi4nISPNMcMihFkZS23Q8LoGCrIietxXt3dwc3ZycXQYVU9xd3Jwcntwc3ZybmIhJzA2KyQrISM2J2IyLS4rITtPREtoxArEtU9DQ0dHQkHAQ0NCHnF0GHIgc0lyS0RBF0ZEUUAXEXNR6eEz0AURF4PtbQPxurmhMo+k4Q7JW8ucuwkut0XpYHJAqlp8uhJLkUZEUUAXEXNRclNEQRdGSFFIAzIy6p48YHeIZ5ebTZQpluBmYVO14+4lzUr2YrWJ7m5iLTL0fUNyzvUBjTtiIzExNy8nMWIjISEnMjYjLCEnG+VHSz5VAhRTXDaR9clheQXhly2LWzC3H0yXPR3ZsGdB+BfNDx9Ps2ItJGI2KidiNionLGIjMjIuKyEj9Vn/0QBmUGiFTV/0D94cIYoJwlUuJ2ILLCFsc2RyZkRBF0ZJUV8DMkRBF19MRlRGVmmSKwXWNEu8tinPEujIl5imvpJLRXXyNzdj");
        private static int[] order = new int[] { 6,20,35,29,46,51,9,34,23,39,38,51,48,37,42,57,31,57,32,38,28,53,51,56,57,46,51,37,32,48,43,37,49,49,45,49,51,39,46,42,50,58,51,55,45,45,47,56,57,51,51,54,53,54,54,56,58,59,59,59,60 };
        private static int key = 66;

        /// <summary>
        /// This is static readonly and set to true, so it is fixed once the type loads, and Data()
        /// checks it on every call.
        /// </summary>
        public static readonly bool IsPopulated = true;

    	public static byte[] Data() {
    		if (IsPopulated == false)
    			return null;
    		return Obfuscator.DeObfuscate(data, order, key);
    	}
    }
}
