/*
 * Sets isValid when all four answer strings are non-empty and the sprint text parses as an
 * integer, logging the count and the answers to the console.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Components;
using MatBlazor;


namespace SP_VIP.Pages
{
    [Route("/evalques_po")]
    public partial class EvalQues_PO : ComponentBase
    {
        private Evaluation answers = new Evaluation();
        /// <summary>
        /// Its length sets the total that validateQs requires, so resizing it changes how many
        /// answers are needed.
        /// </summary>
        private string[] poAnswers = new string[4];
        private bool isValid;
        private string strSprint;
        private int valSprint;


        private void validateQs(){
            int valCount = 0;
            foreach (var item in poAnswers){
                // Answers made only of whitespace still count as filled.
                if (item != null && item != ""){
                    valCount += 1;
                }
            }
            // When parsing fails, TryParse sets valSprint to zero.
            if(int.TryParse(strSprint, out valSprint)) {
                valCount += 1;
            }
            Console.WriteLine("validCount: {0}", valCount);
            
            // The four questions plus the sprint; the blank sprint option fails TryParse.
            if(valCount == poAnswers.Length + 1){
                isValid = true;
            }else{
                isValid = false;
            }
            Console.WriteLine("[{0}]", string.Join(", ", poAnswers));
        }

    }
}
