namespace UnityEngine.Purchasing.Security {
    public class AppleStoreKitTestTangle
    {
        /// <summary>
        /// Convert.FromBase64String runs when the type initializes, so a malformed string would
        /// make the first use of the class throw a TypeInitializationException.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("gidBo6E4vZwzyCCoMdvVGWmV7Nq65hHQbNZsIQCAlQzc9I0uOwlLj0xCUFCuVVRhUlBQrmFfV1IETF5QXOppwTpXla1ctMQBnMCZ63SlCZgCJT4jNBo4JWFPRlxjYWFlYWBgZlMEAmBGYURXWHvXGdemXFBYUEdZMSdmA72u/UgMXUR+216k2JmGekyV+FrinjNequXtporVD3m6FlygvJEWeRq6C5B6WAd99PtYUipjYI25plxQUFpUUVLTUFBR41GxbaC5uDOeNW080Qhi3ZtnV3tAStwYn1muN3vXGdemXFBQWlRRYQ5gQGFeV1IEMvrGy3qSe4mB47CEC1xoSj42efhgS8DR6O60XZpt6l8VM3erVXjnGJ4p/Qzrbw4Beg143YyThntGjnPlW11ZAiU+IzQaOCVgQGFeV1IEVVpRYdNQW1PTUFBRii7BbX0iXorGd9QpGZ+RlENAO15d/35Umz4rNS5xWmgdmh4/keIO5sTr6PkMGyX6vj5D0ofWKTzI7A/iW7HJn6e7kt88ONr9pM7hWGnyPyqadwFbS7DYgCMnYQ5gQGFeV1IEVVJdWQIlPiM0GjjdsCCKGxSifEjHUgfQ9xW/JCYKAn0ktx3gQ4Kssk4PXCzpCYbxLbUuWmFYV1IEVVdCUwQCYEZhRFdYe9dh01IlYdNTDfFSU1BTU1BQYVxXWBrC6lup8HBvmTCIdZkPTiRvi8KKhrUp+f75PPaQizl8N52eeFoBfbLskYdMEc8G6GnBJicDg/kaIT/pNmFbV1l6V1BUVFZSUmFcV1h71xnXNnTo+j1iNPyJk8spGV64nZB2XJdQrlVVUlNT1WFHV1IETHRQUK5VXbY+sUq3XDmcdD+SJ1mkG1r/KyVtXVkCJT4jNBo4JWBaYVhXUgRVV0IZ16ZcUFhQR1kCJT4jNBo4JWHTUE2+WNkpNJ/Qo9wjtlZLP3dDpmPgYEBhXldSBFVaXVkCJT4jNBo4JWDIquLbBM6+THnpDnuAIs5kFmbqF2RjYmQLRlxlYWFiY2ZgZmRjYmQLEPQvWNzrbGycIQaJvL6EiyaZwlWTqrcOQ5BTUlBRUPJqYWhhXldSBHNhXFdYe9cZ16ZcUFBQVFFS01BeVVJdWQIlPiM0GjglYEBhXldSBFUlYEBhXldSBFVbXVkCJT4jNBo4JU+9esBU9mwe");
        private static int[] order = new int[] { 34,42,28,23,6,5,43,18,37,31,36,42,40,16,25,23,25,38,20,41,41,37,24,39,42,34,39,39,32,30,35,35,38,43,40,42,36,43,41,43,43,43,43,43,44 };
        private static int key = 81;

        public static readonly bool IsPopulated = true;

    	public static byte[] Data() {
    		if (IsPopulated == false)
    			return null;
    		return Obfuscator.DeObfuscate(data, order, key);
    	}
    }
}
