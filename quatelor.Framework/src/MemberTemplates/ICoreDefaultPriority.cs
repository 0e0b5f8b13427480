/*
 * Exposes a default priority untyped as object, with a generic form whose new property returns it
 * typed as TPriority.
 */
namespace quatelor.Framework.MemberTemplates;

public interface ICoreDefaultPriority {
    object DefaultPriority { get; }
}

public interface ICoreDefaultPriority<out TPriority> : ICoreDefaultPriority {
    new TPriority DefaultPriority { get; }
}
