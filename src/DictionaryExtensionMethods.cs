/*
 * Adds get-or-create and remove-if-present helpers over any IDictionary.
 */
namespace Cyriren.Search;

internal static class DictionaryExtensionMethods
{
    public static VALUE GetOrAdd<KEY, VALUE>
        (
        this IDictionary<KEY, VALUE> dictionary,
        KEY key,
        Func<KEY, VALUE> factory
        )
    {
        // The factory runs only on a miss; an existing value returns without calling it.
        if (!dictionary.TryGetValue(key, out VALUE? result))
        {
            result = factory(key);

            dictionary.Add(key, result);
        }

        return result;
    }
    public static bool TryRemove<KEY, VALUE>
        ( 
        this IDictionary<KEY, VALUE> dictionary, 
        KEY key 
        )
    {
        // An absent key leaves the dictionary untouched and yields false.
        if (dictionary.ContainsKey(key))
        {
            dictionary.Remove(key);

            return true;
        }
        else
        {
            return false;
        }
    }
}
