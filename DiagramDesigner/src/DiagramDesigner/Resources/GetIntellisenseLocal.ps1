# Completion list of the console: "{{GetIntellisense}}", the properties as "Name|Definition",
# "---", then the methods. {{TYPE}} is an expression, or a quoted type name when {{ISCLASS}}.
$__isClass = [bool]::Parse('{{ISCLASS}}')
$__isStatic = [bool]::Parse('{{ISSTATIC}}')
$__lines = @('{{GetIntellisense}}')
try {
    if ($__isClass) { $__members = Get-Member -InputObject ({{TYPE}} -as [type]) -Static }
    elseif ($__isStatic) { $__members = Get-Member -InputObject ({{TYPE}}) -Static }
    else { $__members = Get-Member -InputObject ({{TYPE}}) }
    $__lines += $__members | Where-Object { $_.MemberType -like '*Property' } | Sort-Object Name -Unique | ForEach-Object { "$($_.Name)|$($_.Definition)" }
    $__lines += '---'
    $__lines += $__members | Where-Object { $_.MemberType -eq 'Method' } | Sort-Object Name -Unique | ForEach-Object { "$($_.Name)|$($_.Definition)" }
} catch { }
$__lines -join [Environment]::NewLine
