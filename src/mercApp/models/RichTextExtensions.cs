/*
 * Wraps a string in Unity rich-text tags without escaping it. Calls nest, e.g. "x".Bold().Size(20)
 * gives "<size=20><b>x</b></size>".
 */
namespace mercApp.models {
public static class RichTextExtensions {
    public static string Bold(this string s) {
        return "<b>" + s + "</b>";
    }

    public static string Italic(this string s) {
        return "<i>" + s + "</i>";
    }

    public static string Color(this string s, string hexColor) {
        return "<color=" + hexColor + ">" + s + "</color>";
    }

    public static string Size(this string s, int size) {
        return "<size=" + size + ">" + s + "</size>";
    }
}
}
