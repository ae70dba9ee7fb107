// Namespaces of the game that the files import and that hold nothing this part of the game uses.
namespace FCCommon { }
namespace Communication.ServerRequests { }
namespace widget.PreloaderWidget { }
namespace GarlaRo.Navigation { }
namespace GarlaRo.Packs { }
namespace GarlaRo.Shop { }
namespace GarlaRo.Shop.Slots { }
namespace fastJSON { }
namespace CaveMiniGame { }
namespace XmlSerializer { }
namespace Event { }
namespace Game.Character { }
namespace newShop { }
