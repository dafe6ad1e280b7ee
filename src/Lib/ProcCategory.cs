namespace Telvefen.Lib
{
    // 処理分類
    public enum ProcCategory
    {
        Invalid = 0,
        All = 1,            // 全て

        // 更新
        Update_All = 2,         // 全て
        Update_Map,             // マップ
        Update_Object,          // オブジェクト
        Update_Guidance,        // 誘導
        Update_MainTask,
        Update_Sprite,          // スプライト
        Update_Sound,           // サウンド
        Update_Task,            // タスク

        // 描画
        Render_All,         // 全て
        Render_OffScreen,   // オフスクリーン
        Render_OnScreen,    // オンスクリーン
        Render_Map,         // マップ
        Render_Object,      // オブジェクト
        Render_Guidance,    // 誘導
        Render_Debug,       // デバッグ
        Render_Sprite,      // スプライト
        Render_Task,         // 蓄積タスク
        Render_DrawArrays,  // 蓄積スプライト(ポリゴン描画)
        Render_AddSpriteRenderData,     // 蓄積スプライト(データ追加)
        Render_SwapBuffer,  // バッファ転送

        Num
    }
}
