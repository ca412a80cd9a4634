/*
 * A UI element configured from a single untyped data object.
 */
namespace com.telrania.dice.legends.view.common.widgets {
    public interface IWidget {
        void Setup(object data);
    }
}
