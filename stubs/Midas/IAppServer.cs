// Stand-in for the IAppServer interface of Delphi's MIDAS type library (midas.dll), which no package
// registry serves: the seven AS_ members as KNmLiqss implements them, nothing else.
using System;

namespace Midas
{
    public interface IAppServer
    {
        object AS_ApplyUpdates(String ProviderName, Object Delta, Int32 MaxErrors, out Int32 ErrorCount, ref object OwnerData);
        object AS_GetRecords(String ProviderName, Int32 Count, out Int32 RecsOut, Int32 Options, String CommandText, ref object Params, ref object OwnerData);
        object AS_DataRequest(String ProviderName, Object Data);
        object AS_GetProviderNames();
        object AS_GetParams(String ProviderName, ref object OwnerData);
        object AS_RowRequest(String ProviderName, Object Row, Int32 RequestType, ref object OwnerData);
        void AS_Execute(String ProviderName, String CommandText, ref object Params, ref object OwnerData);
    }//fin interface IAppServer
}//fin namespace Midas
