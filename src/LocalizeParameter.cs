/*
 * Supplies QuestionId as TestManager.counter plus one, so counter 0 shows 1; other names get an
 * empty string.
 */
using I2.Loc;
using TMPro;

public class LocalizeParameter : RegisterGlobalParameters {
    public override string GetParameterValue(string ParamName) {
        if (ParamName == "QuestionId") {
            return (TestManager.counter + 1).ToString();
        }
        return string.Empty;
    }
}
