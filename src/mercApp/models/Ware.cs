/*
 * Amounts of each ware. Multiplying by n scales all five into a new Ware and leaves the original
 * unchanged, e.g. 5 money times 3 gives 15.
 */
namespace mercApp.models {
public class Ware {
    public int money;
    public int fur;
    public int gold;
    public int wood;
    public int cattle;

    public static Ware operator *(Ware w, int n) {
        return new Ware {
            money = w.money * n,
            fur = w.fur * n,
            gold = w.gold * n,
            wood = w.wood * n,
            cattle = w.cattle * n
        };
    }
}
}
