using UnityEngine;

namespace Telvefen.Lib
{
    // 解像度タイプ
    public enum ResolutionType
    {
        Invalid = -1,       // 無効値
        Application,        // アプリケーション(キャンバスサイズ)
        ApplicationAdjust,  // アプリケーション(調整)
        Device,             // デバイス
        DeviceAdjust,       // デバイス(調整)

        Num
    }
}
