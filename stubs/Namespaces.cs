// Stand-in for the outside namespaces the game only imports: each holds one empty internal class.

namespace Maldives.Utils { internal class NamespaceAnchor { } }
namespace PacketInternal { internal class NamespaceAnchor { } }
namespace BasicSchema { internal class NamespaceAnchor { } }
namespace CareerPacket { internal class NamespaceAnchor { } }
namespace UnityEngine.SocialPlatforms { internal class NamespaceAnchor { } }
namespace com.foro57.cross_platform_kit { internal class NamespaceAnchor { } }
