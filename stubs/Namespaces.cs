// Stand-in for packages that src/ imports and does not use: empty namespace declarations.
namespace DG.Tweening { }
namespace Welradex.AI { }
namespace LowPolyRaceGame.Core.AchievementManager { }
namespace UnityEngine.Advertisements { }
