/*
 * Empty model class with no fields or behavior.
 */
namespace mercApp.models.types {
public class Achievement {
}
}
