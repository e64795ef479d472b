/*
 * Enumerations for LitJson: parser conditions, JSON value kinds and ignore rules.
 */
using System;

namespace LitJson {
  // Other enumerations
  internal enum Condition {
    InArray, InObject, NotAProperty, Property, Value
  }

  public enum JsonType {
    None,

    Object,
    Array,
    String,
    Natural,
    Real,
    Boolean
  }

  /// <summary>
  /// Flags combine, so Serializing | Deserializing is 3, ignored both ways.
  /// </summary>
  [Flags]
  public enum JsonIgnoreWhen {
    Never = 0,
    Serializing = 1,
    Deserializing = 2
  }
}
