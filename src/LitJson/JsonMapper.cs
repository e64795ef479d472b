/*
 * Delegate types for LitJson mapping: object factories, input-to-value importers, exporters
 * writing to a JsonWriter, and wrapper factories.
 */
namespace LitJson {
  internal delegate object FactoryFunc ();
  public delegate T FactoryFunc<T> ();

  internal delegate object ImporterFunc (object input);
  public delegate TValue ImporterFunc<TJson, TValue> (
    TJson input);

  internal delegate void ExporterFunc (object obj, JsonWriter writer);
  public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

  public delegate IJsonWrapper WrapperFactory ();
}
