// Namespaces of the game that the files import and that hold nothing this part of the game uses.
namespace FCCommon { }
namespace Communication.ServerRequests { }
namespace widget.PreloaderWidget { }
