// 使用するエフェクト
public class EffectDef
{
}
