namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        /// <summary>
        /// Decoded once at static initialization; a bad Base64 string would throw on first use of
        /// the type.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("h2PriVOiFZ3HLJ9UjuUQH4xbGJlgcZEt5lZ1UyqxdxqswiQdxYTX9weEioW1B4SPhweEhIUuvO/1qKzRtP9G7veunOqlvyNJ1w1hBfOgoovhAtnaWY33yqOs1xrCSShXBmMJAbE9c6NNMuAhiP5meCcRmEBqlpaysLRDlnzkRTjGi4jmaASclGqVuxDIvphseWLbhq+/qBzhOFJoRsoa8fvJju1CyevPKLtGXJtY3fxoOpGSpJmBMD9whgtSuOmZ3IYDdDhPR4ff4FfsLYUQfqGs0LUfDLJBw3/IiD2lkAnCjGi8xo7JS+hVZJvYh5JQZadm9MKkPRyo7sZ/cW1yp916eYe1B4SntYiDjK8DzQNyiISEhICFhrDAULsJ7D4xrIeGhIWE");
        private static int[] order = new int[] { 13,12,12,10,10,6,9,11,8,9,12,11,12,13,14 };
        private static int key = 133;

        public static readonly bool IsPopulated = true;

    	public static byte[] Data() {
    		if (IsPopulated == false)
    			return null;
    		return Obfuscator.DeObfuscate(data, order, key);
    	}
    }
}
