/*
 * Declares a COM-visible interface that is bound only through IDispatch and exposes login, connect
 * and disconnect, user and path switching, and options display, each returning a bool. The ref
 * parameters let an implementation pass values such as the user ID, user name and database path
 * back to the COM caller.
 */
using System;

using System.Runtime.InteropServices;

namespace Mibelix.Banco.Login
{
    /// <summary>
    /// The fixed Guid identifies this interface to registered COM clients, so changing it breaks
    /// existing callers.
    /// </summary>
    [ComVisible(true), Guid("DA4A9424-3C4E-48C0-8615-2BA85BAC6690")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILoginHelper
    {
        /// <summary>
        /// Late-bound callers invoke members by these dispatch numbers, which run consecutively
        /// from 1610743809; renumbering them breaks callers that rely on them.
        /// </summary>
        [DispId(1610743809)]
        bool Login(ref int UserID, ref string UserName, ref string DbPath);

        [DispId(1610743810)]
        bool Connect(int hWnd, int Program);

        [DispId(1610743811)]
        bool Disconnect();

        [DispId(1610743812)]
        bool ChangePath(int UserID, string newPath);


        [DispId(1610743813)]
        bool ChangeUser(string modus, ref int UserID, ref string UserName, ref string DbPath);

        [DispId(1610743814)]
        bool HasPassword(int UserID);
        [DispId(1610743815)]
        bool ZeigeOptionen(string Funktion);
        [DispId(1610743816)]
        bool UserLocal(ref string Modus, ref string Name, ref string Pfad);
        [DispId(1610743817)]
        bool LoginX(ref int UserID, ref string UserName, ref string Password, ref string DbPath);
    }
}
