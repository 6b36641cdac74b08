/*
 * Tutorial steps in play order, grouped by floor, each floor but the fifth ending in a Clear step.
 */
namespace Tutorial
{
    public enum eTutorialStep
    {
        None = -1,

        Step1_1, Step1_2, Clear1,
        Step2_1, Step2_2, Step2_3, Step2_4, Clear2,
        Step3_1, Step3_2, Clear3,
        Step4_1, Step4_2, Clear4,
        Step5_1, Step5_2,

        Num,

        Start_1F = Step1_1,
        End_1F = Clear1,
        Start_2F = Step2_1,
        End_2F = Clear2,
        Start_3F = Step3_1,
        End_3F = Clear3,
        Start_4F = Step4_1,
        End_4F = Clear4,
        Start_5F = Step5_1,
        /// <summary>
        /// Floor five has no Clear step, so its end alias is None (-1).
        /// </summary>
        End_5F   = None,
    }
}
