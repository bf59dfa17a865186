/// <summary>
/// Enemy kinds; Undefined is 0, the default of an unset field, and later members number upward in
/// declaration order.
/// </summary>
public enum EnemyId {
    Undefined,
    CodeDroid,
    CodeDroid_Lv2,
    CodeDrone,
    CodeDrone_Lv2,
    CodeDroneAir,
    CodeDroneAir_Lv2,
    CodeDroneKiller,
    CodeDroneKiller_Lv2,
    CodeBot,
    CodePod,
    CodePod_Lv2,
    CodeSpinner,
    CodeSpinnerGun,
    CodeSpinnerGun_Lv2,
    CodeTurretAir,
    CodeTurretAir_Lv2,
    CodeTwinLaserTurret,
    CodeTriLaserTurret,
    CodeBot_Lv2,
    CodeSpinnerLaser
}
