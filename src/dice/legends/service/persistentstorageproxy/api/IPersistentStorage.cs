/*
 * Key-value storage where each call chooses its value type. TKey is declared in, so a storage for
 * a base key type can stand in for one with a derived key type.
 */
namespace com.telrania.dice.legends.service.persistentstorageproxy.api {
    public interface IPersistentStorage<in TKey> {
        bool HasKey(TKey key);
        TValue LoadData<TValue>(TKey key);
        void SaveData<TValue>(TKey key, TValue value);
        void RemoveData<TValue>(TKey key);
    }
}
