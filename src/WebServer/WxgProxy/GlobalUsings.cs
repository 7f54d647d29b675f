// The handlers in VELBELIX.WebServer write WxgProxy.XxxClient; this alias points that name at the clients.
global using WxgProxy = VELBELIX.Webserver.WxgProxy;
