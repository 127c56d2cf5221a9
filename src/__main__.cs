/*
 * Builds a Windows Forms dialog through IronPython's dynamic Ops calls. init star-imports the
 * System.Windows.Forms and System.Drawing namespaces into the module, creates a fixed, centered
 * form holding one button, wires OnPush to the button's Click event and shows the form modally.
 * Each click runs OnPush, which adds a red label below the controls already present. Fields such
 * as Form, Point and Label are assigned here only through those imports, so init must run before
 * OnPush can work.
 */
using IronPython.Objects;

public class __main__ : IronPython.Objects.module {
    /// <summary>
    /// The module instance that ImportStar fills; Main assigns it before calling init.
    /// </summary>
    public static __main__ myModule__py;
    public static object Form;
    public static object True;
    public static object False;
    public static object f;
    public static object FormBorderStyle;
    public static object FormStartPosition;
    public static object Button;
    public static object Point;
    internal static object Offset;
    public static object Size;
    internal static object ButtonWidth;
    public static object b1;
    public static object Label;
    public static object Color;
    internal static object LabelTop;
    internal static object LabelStep;
    public static object push;
    public static object _;
    public __main__() {
    }
    public override void init() {
        Ops.ImportStar(myModule__py, "System.Windows.Forms");
        Ops.ImportStar(myModule__py, "System.Drawing");
        object formType = Form;
        Ops.CheckInitialized(formType);
        object[] formArgs = new object[4];
        formArgs[0] = "Windows fun with IronPython";
        object helpButton = True;
        Ops.CheckInitialized(helpButton);
        formArgs[1] = helpButton;
        object minimizeBox = False;
        Ops.CheckInitialized(minimizeBox);
        formArgs[2] = minimizeBox;
        object maximizeBox = False;
        Ops.CheckInitialized(maximizeBox);
        formArgs[3] = maximizeBox;
        // The names array matches the trailing arguments by position, so this is Form(Text=...,
        // HelpButton=True, MinimizeBox=False, MaximizeBox=False).
        f = Ops.Call(formType, formArgs, new string[] { "Text", "HelpButton", "MinimizeBox", "MaximizeBox" });

        object borderStyles = FormBorderStyle;
        Ops.CheckInitialized(borderStyles);
        object fixedDialog = Ops.GetAttr(borderStyles, "FixedDialog");
        object formForBorder = f;
        Ops.CheckInitialized(formForBorder);
        // The argument order is value, target, then attribute name, so this sets
        // f.FormBorderStyle.
        Ops.SetAttrStackHelper(fixedDialog, formForBorder, "FormBorderStyle");

        object startPositions = FormStartPosition;
        Ops.CheckInitialized(startPositions);
        object centerScreen = Ops.GetAttr(startPositions, "CenterScreen");
        object formForPosition = f;
        Ops.CheckInitialized(formForPosition);
        Ops.SetAttrStackHelper(centerScreen, formForPosition, "StartPosition");

        object buttonType = Button;
        Ops.CheckInitialized(buttonType);
        object[] buttonArgs = new object[3];
        buttonArgs[0] = "Say Something";
        object pointType = Point;
        Ops.CheckInitialized(pointType);
        // Offset supplies both coordinates and, on the next call, the height, which places the
        // button at (30, 30) with size 100 by 30.
        buttonArgs[1] = Ops.Call(pointType, Offset, Offset);
        object sizeType = Size;
        Ops.CheckInitialized(sizeType);
        buttonArgs[2] = Ops.Call(sizeType, ButtonWidth, Offset);
        b1 = Ops.Call(buttonType, buttonArgs, new string[] { "Text", "Location", "Size" });

        // Wraps OnPush as a callable named push with parameters data and event and no defaults, so
        // it can be attached as an event handler.
        push = new Function2(myModule__py, "push", new CallTarget2(OnPush), new string[] { "data", "event" }, new object[] { });

        object buttonForClick = b1;
        Ops.CheckInitialized(buttonForClick);
        object clickEvent = Ops.GetAttr(buttonForClick, "Click");
        object handler = push;
        Ops.CheckInitialized(handler);
        // This is Python's += on the event, and the result only takes effect once it is assigned
        // back to Click below.
        object combinedClick = Ops.InPlaceAdd(clickEvent, handler);
        object buttonForAssign = b1;
        Ops.CheckInitialized(buttonForAssign);
        Ops.SetAttrStackHelper(combinedClick, buttonForAssign, "Click");

        object formForControls = f;
        Ops.CheckInitialized(formForControls);
        object addControl = Ops.GetAttr(Ops.GetAttr(formForControls, "Controls"), "Add");
        object buttonToAdd = b1;
        Ops.CheckInitialized(buttonToAdd);
        _ = Ops.Call(addControl, buttonToAdd);

        object formToShow = f;
        Ops.CheckInitialized(formToShow);
        // ShowDialog blocks until the form closes, and every button click is handled while this
        // call is running.
        _ = Ops.Call(Ops.GetAttr(formToShow, "ShowDialog"));
    }
    /// <summary>
    /// These layout constants are set before any instance exists, so init and OnPush can read them
    /// without checks.
    /// </summary>
    static __main__() {
        Offset = 30;
        ButtonWidth = 100;
        LabelTop = 50;
        LabelStep = 25;
    }
    public static object OnPush(object data, object @event) {
        object labelType = Label;
        Ops.CheckInitialized(labelType);
        object[] labelArgs = new object[2];
        labelArgs[0] = "IronPython Is Alive!";
        object colorType = Color;
        Ops.CheckInitialized(colorType);
        labelArgs[1] = Ops.GetAttr(colorType, "Red");
        object label = Ops.Call(labelType, labelArgs, new string[] { "Text", "ForeColor" });

        object pointType = Point;
        Ops.CheckInitialized(pointType);
        object formForCount = f;
        Ops.CheckInitialized(formForCount);
        object controlCount = Ops.GetAttr(Ops.GetAttr(formForCount, "Controls"), "Count");
        // Count is read before the label is added. On the first click only the button is present,
        // so Count is 1 and y = 50 + 1*25 = 75. The next label goes to y = 100.
        object location = Ops.Call(pointType, Offset, Ops.Add(LabelTop, Ops.Multiply(controlCount, LabelStep)));
        Ops.SetAttrStackHelper(location, label, "Location");

        object formForAdd = f;
        Ops.CheckInitialized(formForAdd);
        Ops.Call(Ops.GetAttr(Ops.GetAttr(formForAdd, "Controls"), "Add"), label);
        // Returns Python None, because the handler has no result.
        return null;
    }
    /// <summary>
    /// myModule__py must be assigned before init runs, because the star imports target it.
    /// </summary>
    public static void Main() => (myModule__py = new __main__()).init();
}
