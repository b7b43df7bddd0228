/*
 * A battle known only by its battleID; Map and Group sectors point to one while it runs.
 */
namespace mercApp.models {
public class Battle {
    public int battleID;
}
}
