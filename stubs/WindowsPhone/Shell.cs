namespace WindowsPhone { public static class Shell { public static void Main(string[] args) { } } }
