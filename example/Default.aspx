<%
    var excecoes = new TratamentoExcecoes.Excecoes();
    excecoes.FileName = Request["arquivo"] ?? excecoes.FileName;
    if (Request["acao"] == "salvar")
    {
        try
        {
            int.Parse(Request["valor"]);
        }
        catch (Exception ex)
        {
            excecoes.SaveException(ex);
        }
    }
    else if (Request["acao"] == "ler")
    {
        Response.Write("<pre>" + Server.HtmlEncode(excecoes.LoadException()) + "</pre>");
    }
    else if (Request["acao"] == "apagar")
    {
        excecoes.DeleteExceptions();
    }
%>
