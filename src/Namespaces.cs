// 仅在 using 中出现的命名空间
namespace TrackingSys { internal static class Namespace { } }
namespace SkillSystem { internal static class Namespace { } }
namespace Launch.ChannelSDK { internal static class Namespace { } }
namespace Data { internal static class Namespace { } }
namespace CustomSystem { internal static class Namespace { } }
namespace CSProtocal { internal static class Namespace { } }
namespace Tiger.Timers { internal static class Namespace { } }
namespace Table { internal static class Namespace { } }
namespace NewMain.DataType { internal static class Namespace { } }
namespace Battle { internal static class Namespace { } }
namespace SkillData { internal static class Namespace { } }
