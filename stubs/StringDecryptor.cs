/// <summary>
/// Stand-in for the code's hidden-string decoder: it decodes nothing and gives null for every id.
/// </summary>
internal static class StringDecryptor { public static string GetString(int id) { return null; } }
